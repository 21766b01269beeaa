/*
 * Fills a pooled scroll-view item from the source entry in Data at the same index. Child 0 of both
 * objects holds Images and child 1 holds Texts. Matching children are copied by position, so the
 * target needs at least as many of each as the source.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageText_ScrollView : ItemScrollView
{
	public override void SetData (int index, GameObject item)
	{
		// The base implementation runs first, and the sprite and text copy is then applied on top.
		base.SetData(index, item);

		GameObject sourceImageObj = Data[index].gameObject.transform.GetChild(0).gameObject;
		GameObject targetImageObj = item.gameObject.transform.GetChild(0).gameObject;
		
		for (int i = 0; i < sourceImageObj.transform.childCount; i++) 
		{
			Image sourceImage = sourceImageObj.transform.GetChild(i).GetComponent<Image> ();
			Image targetImage = targetImageObj.transform.GetChild(i).GetComponent<Image> ();

			// Only the sprite is copied. Other Image settings on the target keep their current
			// values.
			targetImage.sprite = sourceImage.sprite;
		}

		GameObject sourceTextObj = Data[index].gameObject.transform.GetChild(1).gameObject;
		GameObject targetTextObj = item.gameObject.transform.GetChild(1).gameObject;

		for (int i = 0; i < sourceTextObj.transform.childCount; i++) 
		{
			Text sourceText = sourceTextObj.transform.GetChild(i).GetComponent<Text>();
			Text targetText = targetTextObj.transform.GetChild(i).GetComponent<Text>();
			
			targetText.text = sourceText.text;
		}
	}
}
