/*
 * Fills the tower detail panel from a template: the name, the element line with the crystal bonus
 * percentage for that element, star icons from the player's tower data, the attack description and
 * the first skill.
 */
using UnityEngine;
using System.Collections.Generic;
using Calratec;

public class CTowerInfoManager : MonoBehaviour {

	//名字
	public	UILabel ModelName;
	//五行
	public	UILabel TowerElement;
	//星级
	public	List<GameObject> StarList;
	//伤害
	public	UILabel TowerAttack;
	//技能
	public	UILabel TowerSkill;
	
	public	void	IntiInfo(CTowerTemplete towerTemplete)
	{
		ModelName.text = towerTemplete.StrName_;
		// Each element reads a fixed slot of PropertyAddList, in the order jin 0, mu 1, tu 2, shui
		// 3, huo 4, xian 5. Any other attribute shows no bonus.
		if (towerTemplete.Attribute_ == EAttackAttribute.EN_ATTRIBUTE_JIN) {
			TowerElement.text = "五行：金（" +"+"+ CGameData.Instance().GetCrystalData().PropertyAddList[0] + "%" +"）";
		}else if (towerTemplete.Attribute_ == EAttackAttribute.EN_ATTRIBUTE_MU){
			TowerElement.text = "五行：木（" +"+"+ CGameData.Instance().GetCrystalData().PropertyAddList[1] + "%" +"）";
		}else if (towerTemplete.Attribute_ == EAttackAttribute.EN_ATTRIBUTE_TU){
			TowerElement.text = "五行：土（" +"+"+ CGameData.Instance().GetCrystalData().PropertyAddList[2] + "%" +"）";
		}else if (towerTemplete.Attribute_ == EAttackAttribute.EN_ATTRIBUTE_SHUI){
			TowerElement.text = "五行：水（" +"+"+ CGameData.Instance().GetCrystalData().PropertyAddList[3] + "%" +"）";
		}else if (towerTemplete.Attribute_ == EAttackAttribute.EN_ATTRIBUTE_HUO){
			TowerElement.text = "五行：火（" +"+"+ CGameData.Instance().GetCrystalData().PropertyAddList[4] + "%" +"）";
		}else if (towerTemplete.Attribute_ == EAttackAttribute.EN_ATTRIBUTE_XIAN){
			TowerElement.text = "五行：仙（" +"+"+ CGameData.Instance().GetCrystalData().PropertyAddList[5] + "%" +"）";
		}else{
			TowerElement.text = "五行：无";
		}
		
		CTowerData towerData = CGameData.Instance().GetTowerData (towerTemplete.ID_);
		// With no player data for this tower, the stars are left as they were.
		if (towerData != null) {
			for (int index = 0; index < StarList.Count; index++) {
				// The first TowerStar icons are lit. For example, 5 slots at star 3 light the
				// first three.
				if (index < towerData.TowerStar) {
					StarList[index].SetActive (true);
				}else{
					StarList[index].SetActive(false);
				}
			}
		}

		TowerAttack.text = "伤害：" + towerTemplete.TowerAttackData_.DetailDesc_;
		// Only the first skill in the list is shown.
		TowerSkill.text = towerTemplete.SkillList_ [0].strName_ + "：" + towerTemplete.SkillList_ [0].strDesc_;
	}
}
