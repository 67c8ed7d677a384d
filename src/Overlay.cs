using UnityEngine;

public class Overlay : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
