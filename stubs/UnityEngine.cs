/*
 * Stand-in for the Unity engine, which these machines lack: the vector, math, time and input
 * members the plug-in calls. Time and the input axes are plain state that the host's part sets.
 */
namespace UnityEngine;

public class MonoBehaviour { }

public enum CursorLockMode { None, Locked }

public struct Vector2(float X, float Y)
{
  public float x = X, y = Y;

  public static Vector2 zero => new(0f, 0f);
  public static Vector2 up => new(0f, 1f);
  public float magnitude => MathF.Sqrt(x * x + y * y);

  public static Vector2 operator +(Vector2 A, Vector2 B) => new(A.x + B.x, A.y + B.y);
  public static Vector2 operator *(Vector2 A, float D) => new(A.x * D, A.y * D);
  public static Vector2 operator /(Vector2 A, float D) => new(A.x / D, A.y / D);
  public static bool operator ==(Vector2 A, Vector2 B) => A.x == B.x && A.y == B.y;
  public static bool operator !=(Vector2 A, Vector2 B) => !(A == B);
}

public static class Mathf
{
  public static float Sin(float F) => MathF.Sin(F);
  public static float Cos(float F) => MathF.Cos(F);
  public static float Min(float A, float B) => MathF.Min(A, B);
  public static float InverseLerp(float A, float B, float Value) => Math.Clamp((Value - A) / (B - A), 0f, 1f);
}

public static class Time
{
  public static float deltaTime, time;
}

public static class Input
{
  public static readonly Dictionary<string, float> Axes = new();

  public static float GetAxisRaw(string AxisName) => Axes.GetValueOrDefault(AxisName);
}
