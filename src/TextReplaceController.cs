using UnityEngine;
using System.Collections.Generic;

namespace game
{
    public class TextReplaceController : MonoBehaviour
    {
        public static TextReplaceController instance { get; private set; }
        public Dictionary<string, string> texts = new Dictionary<string, string>();

        void OnEnable()
        {
            instance = this;
        }

        /// <summary>
        /// A key with no text is given back as it is.
        /// </summary>
        public string getTextByKey(string _key)
        {
            return texts.GetValueOrDefault(_key, _key);
        }
    }
}
