/*
 * Scrolls the decoration list by mouse wheel or drag, through a Scrollbar whose value sets the
 * list's y position. Unlike the other shop lists, it starts scrollable and fills no content.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Shop_decoration : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject Scrollbar;
    private float MyPositionY = 106f;
    private float MyPositionX ;
    private bool Scrollable = true;
    private float DragFromY;
    private float scroll;

    // Update is called once per frame
    void Update()
    {

        if (!Scrollable)
        {
            return;
        }
        scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll > 0)
        {
            float a = this.gameObject.GetComponent<RectTransform>().sizeDelta.y / 100;
            Scrollbar.GetComponent<Scrollbar>().value -= (scroll / a);
        }
        else if (scroll < 0)
        {
            float a = this.gameObject.GetComponent<RectTransform>().sizeDelta.y / 100;
            Scrollbar.GetComponent<Scrollbar>().value -= (scroll / a);

        }

        // The position uses height minus 245, the same span the drag divides by, so a value of 1
        // lifts the list by that span above y 106.
        transform.position = new Vector3(MyPositionX, MyPositionY + Scrollbar.GetComponent<Scrollbar>().value * (this.gameObject.GetComponent<RectTransform>().sizeDelta.y - 245), 90);

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        DragFromY = eventData.position.y;

    }

    public void OnDrag(PointerEventData eventData)
    {
        Scrollbar sb = Scrollbar.GetComponent<Scrollbar>();
        // The drag offset is taken from the last drag event, so the list follows the pointer.
        sb.value -= ((DragFromY - eventData.position.y) / (this.gameObject.GetComponent<RectTransform>().sizeDelta.y - 245));
        DragFromY = eventData.position.y;


    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }
}
