/*
 * Byte-backed flags marking which properties apply: game, actor, or both.
 */
using System;

[Flags]
public enum PropertyTypeFlag : byte
{
	None = 0,
	Game = 1,
	Actor = 2,
	/// <summary>
	/// Equals Game (1) OR Actor (2), so both bits are set.
	/// </summary>
	GameAndActor = 3
}
