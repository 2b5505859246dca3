/*
 * Base for tiles with their own behaviour. It caches the MapElement in Awake and maps Unity's
 * enable and disable events to the subclass's OnLoad and OnUnload.
 */
using UnityEngine;
using IxneLix.Common;

public abstract class SpecialElement : MonoBehaviour
{
    public MapElement element;
    public abstract void InitTile();

    public abstract void ChangeTile();

    public abstract void OnChanged();

    public abstract void OnLoad();

    public abstract void OnUnload();

    public virtual void Awake()
    {
        element = GetComponent<MapElement>();
    }

    void OnDisable()
    {
        OnUnload();
    }

    void OnEnable()
    {
        OnLoad();
    }
}
