using UnityEngine;

namespace GameBox
{
    /// <summary>
    /// Texts and icon that fill the GameBox dialog.
    /// </summary>
    public class Parameters
    {
        public string Title, TopBar, Positive, Negative, Detail;
        public Sprite Icon;
    }
}
