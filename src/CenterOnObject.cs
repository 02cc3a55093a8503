using UnityEngine;

/// <summary>
/// Sits on a page of a draggable panel's grid: CenterOnThis moves the panel so this page is in the
/// middle, and the grid's UICenterOnChild then reports it as the centred object.
/// </summary>
public class CenterOnObject : MonoBehaviour {

	public void CenterOnThis()
	{
		UIDraggablePanel panel = null;
		for (Transform t = transform.parent; t != null && panel == null; t = t.parent)
			panel = t.GetComponent<UIDraggablePanel>();
		if (panel == null)
			return;
		panel.Drag(panel.center - transform.position);
		UICenterOnChild center = transform.parent.GetComponent<UICenterOnChild>();
		if (center != null)
			center.Recenter();
	}
}
