/*
 * Two native dialog display modes, numbered from zero.
 */
using UnityEngine;

namespace NativeDialogModes
{
    public enum eModes { WEBVIEW_DIALOG_MODE = 0, FAST_APP_SWITCH_SHARE_DIALOG };
}
