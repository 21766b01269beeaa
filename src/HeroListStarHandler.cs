using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets every child image of this object to the small star sprite on start.
/// </summary>
public class HeroListStarHandler : MonoBehaviour 
{
    public HeroListStarHandler()
	{
	
	}
		// Use this for initialization
	void Start () 
    {
		for(int i=0;i<transform.childCount;i++){
			GameObject _gameObject = transform.GetChild(i).gameObject;
				_gameObject.GetComponent<Image>().sprite = ImageLoader.LoadHeroIcon("star_s");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
