/*
 * Holds a connect line as an ordered list of gem-and-slot pairs, serialized as member 10.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.DataStructures;
using ProtoBuf;

[ProtoContract]
public class ReGemConnectLine {
	[ProtoMember(10)]
	public List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> list = new List<DorvimexTuple<ReGemContainer, ReGemGridSlot>>();

	/// <summary>
	/// The copy gets its own list with the same entries, so editing either list leaves the other
	/// unchanged.
	/// </summary>
	public ReGemConnectLine clone() {
		var copy = new ReGemConnectLine();
		foreach (var item in this.list) {
			copy.list.Add(item);
		}
		return copy;
	}

	public bool isEmpty() {
		return (this.list.Count == 0);
	}
}
