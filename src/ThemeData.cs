/*
 * A serializable implementation of IThemeData that adds no members of its own.
 */
using TalroDor.Internal;
using UnityEngine;

[System.Serializable]
public class ThemeData : TalroDor.Internal.IThemeData
{
}
