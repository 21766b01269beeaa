// Stand-in for Unity UI Extensions' HorizontalScrollSnap: pages through the children of a ScrollRect's
// content, one screen at a time. Nothing scrolls on screen; the current page is kept.
namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public int StartingScreen = 0;

		public int CurrentPage { get; private set; }

		private int Screens
		{
			get
			{
				ScrollRect scrollRect = GetComponent<ScrollRect>();
				return scrollRect != null && scrollRect.content != null ? scrollRect.content.childCount : 0;
			}
		}

		protected void Start()
		{
			CurrentPage = StartingScreen;
		}

		public void NextScreen()
		{
			if (CurrentPage < Screens - 1)
			{
				CurrentPage++;
			}
		}

		public void goToTargetScreen(int screenIndex)
		{
			if (screenIndex >= 0 && screenIndex < Screens)
			{
				CurrentPage = screenIndex;
			}
		}
	}
}
