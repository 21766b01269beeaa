using UnityEngine;

/// <summary>
/// Base of a scroll list row that shows one T: initialize prepares the row, setData draws it.
/// </summary>
public abstract class AbstractScrollViewItem<T> : MonoBehaviour
{
    public abstract void initialize();

    public abstract void setData(T tData);
}
