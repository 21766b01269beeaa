/*
 * One board cell: it holds a gem, its coordinate, a selection flag and a normal or rainbow state,
 * and during a drag it joins the GemController selection path when the pointer enters it. setGem
 * links a gem and cell both ways.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GemGrid : MonoBehaviour, IPointerEnterHandler {

	protected UnityEngine.Vector2 m_coordinate = UnityEngine.Vector2.zero;
	protected bool m_isSelect;
	protected Gem m_gem;
	protected bool m_ableToSelect = true;

	public enum GridState
	{
		Normal = 0,
		Rainbow
	}
		
	protected GridState m_state;
	public GameObject rainbowFrame;

	public UnityEngine.Vector2 Coordinate {
		get { return m_coordinate; }
		set{ m_coordinate = value; }
	}

	public bool IsSelect{
		get{ return m_isSelect;}
		set{ m_isSelect = value;}
	}

	public Gem GetGem{
		get{ return m_gem;}
	}

	public bool AbleToSelect
	{
		get{ return m_ableToSelect; }
		set{ m_ableToSelect = value; }
	}

	public GridState State
	{
		get{ return m_state;}
		set{ m_state = value;
			this.rainbowFrame.SetActive (this.m_state == GridState.Rainbow);
		}
	}

	/// <summary>
	/// Entering counts only during a drag, on a selectable, unselected cell whose gem is idle or
	/// selected. An empty path takes any cell; later cells join while the path is below
	/// m_maxDragCount and their value matches the last cell's or either is Rainbow, so with a
	/// maximum of 5 a sixth is refused.
	/// </summary>
	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		GemController ctrl = GemController.Instance;

		if (ctrl.IsDragging) {
			if (!m_ableToSelect) {
				return;
			}

			if (m_gem != null) {
				if (m_gem.State != Gem.GemState.IDEL && m_gem.State != Gem.GemState.SELECT) {
					return;
				}
			}

			if (!this.IsSelect) {
				int maxDragCount = ctrl.m_maxDragCount;
				if (ctrl.SelectPath.Count > 0 && ctrl.SelectPath.Count < maxDragCount) {
					GemGrid gemGrid = ctrl.SelectPath [ctrl.SelectPath.Count - 1];
					// Only a cell within one column and one row of the last one may join.
					if (Mathf.Abs (gemGrid.Coordinate.x - this.Coordinate.x) <= 1 && Mathf.Abs (gemGrid.Coordinate.y - this.Coordinate.y) <= 1) {
						if(m_gem.Value == gemGrid.GetGem.Value || 
							gemGrid.GetGem.Value == Gem.GemValue.Rainbow ||
							m_gem.Value == Gem.GemValue.Rainbow)
						{
							ctrl.addSelectPath (this);
						}
					}
				} else if (ctrl.SelectPath.Count == 0) {
					ctrl.addSelectPath (this);
				}
			}
		}
	}

	public void setGem(Gem gem)
	{
		// A null gem is ignored. Falling gems keep their position so their coroutine goes on
		// moving them; others snap onto the cell.
		if (gem != null) {
			this.m_gem = gem;
			if (this.m_gem.State == Gem.GemState.FALL || this.m_gem.State == Gem.GemState.RESPAWN_FALL) {

			} else {
				this.m_gem.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z);
			}
			this.m_gem.transform.SetParent (this.transform);
			this.m_gem.setGrid (this);
		}
	}
}
