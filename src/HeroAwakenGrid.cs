/*
 * A MonoBehaviour that holds an editor-assigned list of tier GameObjects.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class HeroAwakenGrid : MonoBehaviour 
{
	
	public List<GameObject> tierList;
	
	public void init()
	{
		
	}
}
