/*
 * Registers the plugin and, on load, applies the first-person input patch under a Harmony instance
 * named after the plugin's GUID.
 */
namespace TrueSensitivity;

using BepInEx;
using HarmonyLib;

[BepInPlugin("com.dalrobex.truesensitivity", "True Sensitivity", "1.0.0")]
public class Plugin : BaseUnityPlugin
{
  Harmony HarmonyInstance;
  public static Plugin Instance;

  void Awake()
  {
    Instance = this;

    // Define the Harmony instance
    HarmonyInstance = new(Info.Metadata.GUID);

    // Run patches
    Patches.WhiteNoiseLocalFirstPersonInput.Initialize(HarmonyInstance);
  }
}
