/*
 * Declares a class with no members beyond an empty constructor.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace AssemblyCSharp{
	public class XData{
		
		
		
		public XData(){
			
		}

	}
}
