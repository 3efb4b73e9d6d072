/*
 * Pooled scroll item base: SetData records its index and owner; subclasses override it and Refresh
 * to draw data.
 */
using UnityEngine;

public class DynamicScrollItem<T> : MonoBehaviour
{
    [HideInInspector]
    public int index = -1;
    [HideInInspector]
    public DynamicScroll<T> parentScroll;

    public virtual void SetData(T newData, int index, DynamicScroll<T> parentScroll)
    {
        this.index = index;
        this.parentScroll = parentScroll;
    }

    public virtual void Refresh()
    {

    }
}
