/*
 * Rotates the player's own entity around the vertical axis while the pointer drags over this UI
 * element. The click, begin and end handlers do nothing, and each drag event looks up the entity
 * again before turning it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AvatarDragEvent : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Transform roletest;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 鼠标按下
    public void OnPointerClick(PointerEventData eventData)
    {

    }
    #endregion

    #region 开始拖拽
    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    private void GetEntity()
    {
        EntityBase entity = SingletonBase<EntityManager>.GetInstance().userEntity;
        this.roletest = entity.GetInstance().transform;
    }
    #endregion

    #region 拖拽中
    public void OnDrag(PointerEventData eventData)
    {
        GetEntity();
        if (this.roletest != null)
        {
            Vector3 rotation = this.roletest.rotation.eulerAngles;
            // A drag of 10 pixels to the right lowers the yaw by 6 degrees, and a drag to the left
            // raises it.
            rotation.y -= eventData.delta.x * 0.6f;
            this.roletest.rotation = Quaternion.Euler(rotation);
        }
    }
    #endregion

    #region 拖拽结束
    public void OnEndDrag(PointerEventData eventData)
    {

    }
    #endregion
}
