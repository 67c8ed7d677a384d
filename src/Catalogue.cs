using UnityEngine;

[CreateAssetMenu]
public class Catalogue : ScriptableObject
{
	public CatalogueEntry[] datasets;
}
