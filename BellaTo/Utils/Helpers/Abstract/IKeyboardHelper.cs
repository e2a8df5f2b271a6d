/*
 * Keyboard control: hides the keyboard on demand and raises events when it shows or hides.
 */
using System;

namespace BellaTo.Utils.Helpers.Abstract
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
        event EventHandler KeyboardIsShown;
        event EventHandler KeyboardIsHidden;
    }
}
