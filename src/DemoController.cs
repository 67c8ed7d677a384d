using UnityEngine;

public class DemoController : MonoBehaviour
{
	private static DemoController _instance;
	public static DemoController instance => _instance;

	private void Awake()
	{
		if (instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			//This is the second version of this object, so it must be a duplicate.
			Destroy(this.gameObject);
		}
	}

	// Start is called before the first frame update
	void Start()
	{
		welcomeOverlay.Show();
	}

	public Overlay welcomeOverlay;
}
