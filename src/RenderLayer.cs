/*
 * Sets the sorting order of the attached renderer. The inspector value is applied on Awake, and
 * the serialized field is kept in step whenever the order is changed through SortingOrder.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class RenderLayer : MonoBehaviour
{
	private Renderer  _cachedRenderer = null;
	
	[SerializeField]
	private int _sortingOrder = 0;
	
	private Renderer CachedRenderer
	{
		get
		{
			if(_cachedRenderer == null)
			{
				_cachedRenderer = this.GetComponent<Renderer>();
			}
			
			return _cachedRenderer;
		}
	}

	public int SortingOrder
	{
		get { return this.CachedRenderer.sortingOrder; }
		set
		{
			if(this.CachedRenderer.sortingOrder != value)
			{
				_sortingOrder = value;
				this.CachedRenderer.sortingOrder = value;
			}
		}
	}
	
	private void Awake()
	{
		this.CachedRenderer.sortingOrder = _sortingOrder;
	}
}
