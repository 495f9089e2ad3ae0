/*
 * Plain data for a placed object: its stages, each with a name, time, weather and income, its
 * upgrade price, and the index of its current stage.
 */
using System.Collections.Generic;

namespace game
{
    public enum E_WEATHER_TYPE
    {
        E_WEATHER_NONE,
        E_WEATHER_RAIN,
        E_WEATHER_SNOW
    }

    /// <summary>
    /// Food, wood, gold and repute: an income, or the level's stock.
    /// </summary>
    [System.Serializable]
    public class CResources
    {
        public int food;
        public int wood;
        public int gold;
        public int repute;
    }

    [System.Serializable]
    public class CUpgradePrice
    {
        public CResources income = new CResources();
    }

    [System.Serializable]
    public class CStageIncome
    {
        public CResources income_res = new CResources();
    }

    [System.Serializable]
    public class CStage
    {
        public string stage_name;
        public float stage_time;
        public E_WEATHER_TYPE weather;
        public CStageIncome income = new CStageIncome();
    }

    [System.Serializable]
    public class CObjectConfig
    {
        /// <summary>
        /// -1: the object is gone.
        /// </summary>
        public int current_stage;
        public CUpgradePrice upgrade_price = new CUpgradePrice();
        public List<CStage> arr_stage = new List<CStage>();

        public CStage getCurrentStage()
        {
            // Throws ArgumentOutOfRangeException when current_stage is -1 or past the last stage,
            // so a gone object must be checked for first.
            return arr_stage[current_stage];
        }
    }
}
