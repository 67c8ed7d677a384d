using UnityEngine;
using UnityEngine.UI;

public class GridStatisticsElement : MonoBehaviour
{
	public Image icon;
	public Text label;
}
