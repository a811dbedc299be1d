// Stand-in for TextMesh Pro's text and Unity's UI button (not Unity's code).
using System;

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        /// <summary>
        /// A plain delegate here; Unity's is a UnityEvent.
        /// </summary>
        public Action onClick;
    }
}
