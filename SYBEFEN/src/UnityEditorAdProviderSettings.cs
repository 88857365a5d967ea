/*
 * Settings for the editor provider, holding one UnityEditorAdPopup reference.
 */
using SYBEFEN.Ads;
using UnityEngine;

public class UnityEditorAdProviderSettings : AdProviderSettings
{
    public UnityEditorAdPopup UnityEditorAd;
}
