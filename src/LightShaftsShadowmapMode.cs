/*
 * Declares two named integer options for a light shaft shadowmap setting: Dynamic is 0 and Static
 * is 1.
 */
using UnityEngine;

public enum LightShaftsShadowmapMode
{
    Dynamic = 0,
    Static = 1
}
