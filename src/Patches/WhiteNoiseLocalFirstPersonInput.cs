/*
 * Takes over the game's per-frame first-person input update with a Harmony prefix that reads and
 * writes the patched object's private fields. Initialize must run first to attach Update as that
 * prefix. While input and free look are allowed, the prefix builds the movement and look vectors,
 * applies survivor effects and view bob, then returns false so the game's own Update is skipped.
 * Otherwise it returns true and the game's method runs.
 */
namespace TrueSensitivity.Patches;

using System.Reflection;
using HarmonyLib;
using Milkstone.Game;
using Milkstone.GameUtils.Mode;
using Milkstone.Input;
using Milkstone.Utils;
using UnityEngine;

public static class WhiteNoiseLocalFirstPersonInput
{
  public static void Initialize(Harmony HarmonyInstance)
  {
    // The target type is found by name at runtime, and its public instance Update is the method
    // the prefix runs before.
    var Patch = AccessTools
      .TypeByName("WhiteNoiseLocalFirstPersonInput")
      .GetMethod("Update", BindingFlags.Instance | BindingFlags.Public);

    HarmonyInstance.Patch(Patch, prefix: new(typeof(WhiteNoiseLocalFirstPersonInput).GetMethod(nameof(Update))));
  }

  /// <summary>
  /// Harmony binds each triple-underscore ref parameter to the target's field of the same name
  /// without the underscores, so assignments here change the game object's state.
  /// </summary>
  public static bool Update(
    ref MilkFirstPersonCamera ___camera,
    ref float ___gamepadSensitivity,
    ref bool ___invertHorizontal,
    ref bool ___invertVertical,
    ref float ___lookAtLerp,
    ref float ___lookAtLerpVel,
    ref Vector2 ___lookVector,
    ref float ___mouseSensitivity,
    ref LocalEntityMovement ___movement,
    ref Vector2 ___movementVector,
    ref bool ___sprint,
    ref float ___viewBobIdleCycleTime,
    ref float ___viewBobIdlePitch
  )
  {
    // Only execute if we allow input and free look
    if (StageScript.Instance.AllowInput && ___movement.FreeLook)
    {
      // Lock the cursor
      GameInit.Instance.CursorLockMode = CursorLockMode.Locked;
      ___sprint = ___movement.Input.Sprint;

      // Handle movement
      if (___movement.CanMove)
      {
        Vector2 _movementVector = ___movement.Input.Movement;

        // Horizontal movement is dropped while sprinting only when a main player exists and has a
        // main gamepad whose value is not -1 and which reports connected.
        if (
          ___sprint &&
          GameManager.MainPlayerIndex.HasValue &&
          PlatformInterface.Instance.GetGamer(GameManager.MainPlayerIndex.Value).MainGamepad.HasValue &&
          (int)PlatformInterface.Instance.GetGamer(GameManager.MainPlayerIndex.Value).MainGamepad!.Value != -1 &&
          Gamepad.Instance(PlatformInterface.Instance.GetGamer(GameManager.MainPlayerIndex.Value).MainGamepad!.Value).Connected
        )
          _movementVector.x = 0f;

        ___movementVector = _movementVector;
      }
      else
        ___movementVector = Vector2.zero;

      // Handle camera input
      ___lookVector.x = Input.GetAxisRaw("Mouse X") * ___mouseSensitivity;
      ___lookVector.y = Input.GetAxisRaw("Mouse Y") * ___mouseSensitivity;
      // Mouse deltas stay raw and are scaled only by mouse sensitivity, while gamepad aim is
      // added, scaled by gamepad sensitivity and frame time.
      ___lookVector = ___lookVector + ___movement.Input.Aim * ___gamepadSensitivity * Time.deltaTime;

      // While running, each look axis is clamped to plus or minus this bound, which grows with
      // frame time.
      float LookBoost = 128.91551f * Time.deltaTime;

      if (___movement.IsRunning)
        ___lookVector = GameMath.Clamp(new(-LookBoost, -LookBoost), new(LookBoost, LookBoost), ___lookVector);

      if (___invertHorizontal)
        ___lookVector.x *= -1f;

      if (___invertVertical)
        ___lookVector.y *= -1f;

      // Handle effects based on survivor
      if (___movement.Controller is SurvivorController Survivor)
      {
        // InverseLerp clamps to 0..1, so a max sanity of 625 gives 0.5 and Percentage 0.5, making
        // idle cycle time ×0.75 and idle pitch ×1.25. Values of 1000 or more leave both unchanged.
        float Percentage = 1f - Mathf.InverseLerp(250f, 1000f, Survivor.Data.Sanity.MaxValue);

        // Handle sabotaged camera sway
        if (Survivor.Data.IsRunningSabotaged && Survivor.Data.IsAlive)
        {
          ___lookVector.x = ___lookVector.x + Mathf.Sin(Time.time * 3.6f) * 0.1f;
          ___lookVector.y = ___lookVector.y + Mathf.Cos(Time.time * 1.5f) * 0.1f;
        }

        // Handle Forced Sprint
        if (Survivor.Data.IsForcedToRunForward && Survivor.Data.IsAlive)
        {
          // Forced running overrides the movement computed above with straight forward and turns
          // sprint on.
          ___movementVector = Vector2.up;
          ___sprint = true;
        }

        // Update view bobbing effect based on sanity
        ___camera.ViewBob.IdleCycleTime = ___viewBobIdleCycleTime * (1f - Percentage * 0.5f);
        ___camera.ViewBob.IdlePitch = ___viewBobIdlePitch * (1f + Percentage * 0.5f);
        ___camera.ViewBob.Init();
      }

      // Reset look at lerp
      ___lookAtLerp = ___lookAtLerpVel = 0f;

      // Clamp magnitude of input
      if (___movementVector != Vector2.zero)
      {
        // Direction is kept and length becomes min(1, length) squared. For example, (0.5, 0)
        // becomes (0.25, 0), and (1, 1) becomes a unit vector.
        float Magnitude = ___movementVector.magnitude;

        ___movementVector = ___movementVector / Magnitude;
        Magnitude = Mathf.Min(1f, Magnitude);
        Magnitude *= Magnitude;
        ___movementVector = ___movementVector * Magnitude;
      }

      // False makes Harmony skip the game's original Update for this frame.
      return false;
    }

    return true;
  }
}
