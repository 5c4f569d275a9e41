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
  /// <summary>
  /// A static constructor runs once, before the first instance, although xUnit builds a new
  /// instance for each test.
  /// </summary>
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

  [Fact]
  public void LookAddsRawMouseAndScaledAim()
  {
    Input.Axes["Mouse X"] = 2f;
    Input.Axes["Mouse Y"] = -4f;
    Target.movement.Input.Aim = new(1f, 2f);
    Target.Update();

    Assert.Equal(new(4f, -4f), Target.lookVector);
    Assert.Equal(CursorLockMode.Locked, GameInit.Instance.CursorLockMode);
    // False means the prefix returned without running the game's own Update.
    Assert.False(Target.UpdateRan);
  }

  [Theory]
  [InlineData(true, 0.5f, 0f, 0.25f, 0f)]
  [InlineData(true, 1f, 1f, 0.70710677f, 0.70710677f)]
  [InlineData(true, 0f, 0f, 0f, 0f)]
  [InlineData(false, 1f, 0f, 0f, 0f)]
  public void MovementKeepsDirectionAndSquaresClampedLength(bool CanMove, float X, float Y, float ExpectedX, float ExpectedY)
  {
    Target.movement.CanMove = CanMove;
    Target.movement.Input = new() { Movement = new(X, Y), Sprint = true };
    Target.movementVector = new(5f, 5f);
    Target.lookAtLerp = Target.lookAtLerpVel = 1f;
    Target.Update();

    // A movement of (0.5, 0) becomes length 0.25 along x. A movement of (1, 1) is clamped to
    // length 1, squared to 1 and kept on its diagonal, giving about 0.7071 per axis. With CanMove
    // false the result is zero, not the stale (5, 5).
    Assert.Equal(new(ExpectedX, ExpectedY), Target.movementVector);
    Assert.True(Target.sprint);
    Assert.Equal(0f, Target.lookAtLerp + Target.lookAtLerpVel);
  }

  [Theory]
  [InlineData(625f, 0.75f, 1.25f)]
  [InlineData(1500f, 1f, 1f)]
  public void ViewBobFollowsMaxSanity(float MaxSanity, float CycleScale, float PitchScale)
  {
    Target.movement.Controller = new SurvivorController { Data = { Sanity = { MaxValue = MaxSanity } } };
    Target.viewBobIdleCycleTime = Target.viewBobIdlePitch = 2f;
    Target.Update();

    // Per the data, a max sanity of 625 scales cycle time by 0.75 and pitch by 1.25, while 1500
    // leaves both unchanged.
    Assert.Equal(2f * CycleScale, Target.camera.ViewBob.IdleCycleTime);
    Assert.Equal(2f * PitchScale, Target.camera.ViewBob.IdlePitch);
  }

  [Theory]
  [InlineData(false, true)]
  [InlineData(true, false)]
  public void GameUpdateRunsWithoutInputOrFreeLook(bool AllowInput, bool FreeLook)
  {
    StageScript.Instance.AllowInput = AllowInput;
    Target.movement.FreeLook = FreeLook;
    Target.lookVector = new(7f, 7f);
    Target.Update();

    Assert.True(Target.UpdateRan);
    // The look vector is untouched whenever input is disallowed or free look is off.
    Assert.Equal(new(7f, 7f), Target.lookVector);
  }

  [Theory]
  [InlineData(true, false, -1f, -1f)]
  [InlineData(false, true, 1f, 1f)]
  public void RunningClampsLookThenInvertsEachFlaggedAxis(bool InvertX, bool InvertY, float SignX, float SignY)
  {
    Input.Axes["Mouse X"] = 100f;
    Input.Axes["Mouse Y"] = -100f;
    Target.movement.IsRunning = true;
    Target.invertHorizontal = InvertX;
    Target.invertVertical = InvertY;
    Target.Update();

    // Both axes end at the same clamped size, and each flagged axis flips the sign of its raw
    // input. So x, raw +100, goes negative and y, raw −100, goes positive.
    Assert.Equal(new(SignX * 64.457755f, SignY * 64.457755f), Target.lookVector);
  }

  [Theory]
  [InlineData(0, 0, true, 0f)]
  [InlineData(null, 0, true, 0.25f)]
  [InlineData(0, null, true, 0.25f)]
  [InlineData(0, -1, true, 0.25f)]
  [InlineData(0, 0, false, 0.25f)]
  public void SprintDropsSidewaysOnlyWithAConnectedMainGamepad(int? Player, int? Pad, bool Connected, float ExpectedX)
  {
    GameManager.MainPlayerIndex = Player;
    PlatformInterface.Instance.Gamers[0] = new() { MainGamepad = (GamepadIndex?)Pad };
    Gamepad.Pads[GamepadIndex.One] = new() { Connected = Connected };
    Target.movement.Input = new() { Movement = new(0.5f, 0f), Sprint = true };
    Target.Update();

    // Only a main player index with a connected main gamepad drops sideways movement to 0. Pad −1
    // names a gamepad index that has no entry in Pads.
    Assert.Equal(new(ExpectedX, 0f), Target.movementVector);
  }

  [Theory]
  [InlineData(true)]
  [InlineData(false)]
  public void SwayAndForcedRunApplyOnlyWhileAlive(bool Alive)
  {
    Target.movement.Controller = new SurvivorController
    {
      Data = { IsRunningSabotaged = true, IsForcedToRunForward = true, IsAlive = Alive }
    };
    Target.Update();

    // While alive, the sway adds 0.1 upward look and the forced run moves straight forward with
    // sprint on. A dead survivor gets none of these.
    Assert.Equal(Alive ? new(0f, 0.1f) : Vector2.zero, Target.lookVector);
    Assert.Equal(Alive ? Vector2.up : Vector2.zero, Target.movementVector);
    Assert.Equal(Alive, Target.sprint);
  }
}
