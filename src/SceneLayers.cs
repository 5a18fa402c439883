using UnityEngine;

/// <summary>
/// The ten sprite layers of the play area: the base image and nine overlays above it.
/// </summary>
public class SceneLayers : MonoBehaviour
{
	public GameObject baseLayer;
	public GameObject overLay1;
	public GameObject overLay2;
	public GameObject overLay3;
	public GameObject overLay4;
	public GameObject overLay5;
	public GameObject overLay6;
	public GameObject overLay7;
	public GameObject overLay8;
	public GameObject overLay9;
}
