/*
 * Runs the plug-in's Awake once as the loader does, then drives the game's Update through the
 * patch with the stand-ins' state set as the host would set it.
 */
namespace TrueSensitivity.Tests;

using System.Reflection;
using HarmonyLib;
using Milkstone.Game;
using Milkstone.GameUtils.Mode;
using Milkstone.Input;
using UnityEngine;
using Xunit;

public class PatchTests
{
  static PatchTests() =>
    typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(new Plugin(), null);

  readonly WhiteNoiseLocalFirstPersonInput Target = new() { mouseSensitivity = 1.5f, gamepadSensitivity = 2f };

  public PatchTests()
  {
    StageScript.Instance.AllowInput = true;
    GameInit.Instance.CursorLockMode = CursorLockMode.None;
    GameManager.MainPlayerIndex = null;
    Input.Axes.Clear();
    Time.deltaTime = 0.5f;
    Target.movement.FreeLook = Target.movement.CanMove = true;
  }

  [Fact]
  public void AwakePatchesUpdateUnderThePluginGuid()
  {
    var Patches = Harmony.GetPatchInfo(typeof(WhiteNoiseLocalFirstPersonInput).GetMethod("Update"));

    Assert.Contains(Patches.Prefixes, Prefix => Prefix.owner == "com.dalrobex.truesensitivity");
  }
}
