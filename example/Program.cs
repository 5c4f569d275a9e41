/*
 * Plays the host for one frame: loads the plug-in as BepInEx would, gives the game's input the
 * mouse and movement from the command line, runs its Update through the patch and prints the result.
 */
using System;
using System.Globalization;
using System.Reflection;
using Milkstone.Game;
using TrueSensitivity;
using UnityEngine;

// Unity calls the plug-in's private Awake when the loader adds it.
typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(new Plugin(), null);

float Arg(int Index) => float.Parse(args[Index], CultureInfo.InvariantCulture);

StageScript.Instance.AllowInput = true;
Time.deltaTime = 1f / 60f;
Input.Axes["Mouse X"] = Arg(0);
Input.Axes["Mouse Y"] = Arg(1);

var Target = new WhiteNoiseLocalFirstPersonInput { mouseSensitivity = 1.5f };
Target.movement.FreeLook = Target.movement.CanMove = true;
Target.movement.Input.Movement = new(Arg(2), Arg(3));
Target.Update();

var (Look, Move) = (Target.lookVector, Target.movementVector);
Console.WriteLine($"look ({Look.x}, {Look.y}) movement ({Move.x}, {Move.y}) sprint {Target.sprint} game's Update ran {Target.UpdateRan}");
