/*
 * Stand-in for the BepInEx plug-in loader, which these machines lack: the plug-in attribute and
 * the base class whose Info.Metadata is read from the plug-in class's own attribute.
 */
namespace BepInEx;

using System.Reflection;
using UnityEngine;

public class BepInPlugin(string GUID, string Name, string Version) : Attribute
{
  public string GUID = GUID, Name = Name, Version = Version;
}

public record PluginInfo(BepInPlugin Metadata);

public abstract class BaseUnityPlugin : MonoBehaviour
{
  public PluginInfo Info => new(GetType().GetCustomAttribute<BepInPlugin>());
}
