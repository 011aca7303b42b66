/*
 * Loads the white rectangle sprite from the ImageHelp/FillWhiteRectangle resource path on each
 * call.
 */
using UnityEngine;

namespace Assets
{
    public static class ImageUI
    {
        public static Sprite GetEmptySprite()
        {
            return Resources.Load<Sprite>("ImageHelp/FillWhiteRectangle");
        }
    }
}
