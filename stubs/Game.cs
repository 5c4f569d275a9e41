/*
 * Stand-in for the game's own types that the plug-in reads, which these machines lack: plain state
 * that the host's part sets, in the namespaces the plug-in uses. The target class's Update stands
 * for the game's own update and only records that it ran.
 */
using System.Runtime.CompilerServices;
using Milkstone.Game;
using UnityEngine;

public class WhiteNoiseLocalFirstPersonInput
{
  public MilkFirstPersonCamera camera = new();
  public float gamepadSensitivity, lookAtLerp, lookAtLerpVel, mouseSensitivity;
  public float viewBobIdleCycleTime, viewBobIdlePitch;
  public bool invertHorizontal, invertVertical, sprint;
  public Vector2 lookVector, movementVector;
  public LocalEntityMovement movement = new();
  public bool UpdateRan;

  // Kept out of line so that Harmony's prefix runs before it.
  [MethodImpl(MethodImplOptions.NoInlining)]
  public void Update() => UpdateRan = true;
}

namespace Milkstone.Game
{
  public class ViewBob
  {
    public float IdleCycleTime, IdlePitch;

    // No renderer here to restart the bob.
    public void Init() { }
  }

  public class MilkFirstPersonCamera
  {
    public ViewBob ViewBob = new();
  }

  public class MovementInput
  {
    public bool Sprint;
    public Vector2 Movement, Aim;
  }

  public class LocalEntityMovement
  {
    public bool FreeLook, CanMove, IsRunning;
    public MovementInput Input = new();
    public object Controller;
  }

  public class SurvivorStat
  {
    public float MaxValue;
  }

  public class SurvivorData
  {
    public SurvivorStat Sanity = new();
    public bool IsRunningSabotaged, IsAlive, IsForcedToRunForward;
  }

  public class SurvivorController
  {
    public SurvivorData Data = new();
  }

  public class StageScript
  {
    public static StageScript Instance = new();
    public bool AllowInput;
  }
}

namespace Milkstone.GameUtils.Mode
{
  public class GameInit
  {
    public static GameInit Instance = new();
    public CursorLockMode CursorLockMode;
  }

  public static class GameManager
  {
    public static int? MainPlayerIndex;
  }
}

namespace Milkstone.Input
{
  public enum GamepadIndex { One }

  public class Gamer
  {
    public GamepadIndex? MainGamepad;
  }

  public class PlatformInterface
  {
    public static PlatformInterface Instance = new();
    public readonly Dictionary<int, Gamer> Gamers = new();

    public Gamer GetGamer(int Index) => Gamers[Index];
  }

  public class Gamepad
  {
    public static readonly Dictionary<GamepadIndex, Gamepad> Pads = new();
    public bool Connected;

    public static Gamepad Instance(GamepadIndex Index) => Pads[Index];
  }
}

namespace Milkstone.Utils
{
  public static class GameMath
  {
    public static Vector2 Clamp(Vector2 Min, Vector2 Max, Vector2 Value) =>
      new(Math.Clamp(Value.x, Min.x, Max.x), Math.Clamp(Value.y, Min.y, Max.y));
  }
}
