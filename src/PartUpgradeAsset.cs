/*
 * Editor-made vehicle upgrade: its name and description, cash and CC prices, required CC level, an
 * optional prerequisite upgrade, an image and one tuning value.
 */
using UnityEngine;

public class PartUpgradeAsset : ScriptableObject
{
	public SoLocalizationText partName;
	public SoLocalizationText description;
	public int price;
	public int CCprice;
	public int requiredCCLevel;
	public bool isPurchased;
	public PartUpgradeAsset preRequiredUpgrade;
	public Mesh upgradeImageMesh;
	public float upgradeFirstParameter = 1f;
}
