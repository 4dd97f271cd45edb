/*
 * One selectable tower slot on the tower-selection screen. Messenger broadcasts reach every slot,
 * and each slot reacts only when the ID matches its TowerID, so selection can be driven from
 * outside. The selection state is kept both in isSelected and in CSystemSelectTowerDataManager's
 * list, and the two are changed together. Clicking shows the tower info and, when possible,
 * selects the slot; unselecting arrives only as a broadcast.
 */
using UnityEngine;
using System.Collections.Generic;
using Calratec;

public class CTowerItemManager : MonoBehaviour {

	//塔图片
	public	UISprite	Tower;
	public	UISprite	Selected;
	//星级
	public	List<GameObject>    StarList;
	public	UIGrid				StarGrid;
	//塔id
	public	int		TowerID;
	//塔取反后的颜色
	private int		Attribute;
	//塔是否激活
	private	bool	isSelected = false;
	//塔是否固定
	private	bool	MustTower = false;
	//检查是否有前置塔的时候使用
	public	bool	IsOldTower = false;
	
	void	OnEnable()
	{	Messenger.AddListener<GameObject>(OnButtonClickCallBack, EUIEventType.EN_UI_NEWBIEGUIDE_CALLBACK);
		Messenger.AddListener<int> (SetTowerUnSelect, EUIEventType.EN_UI_SELECTTOWER_UPDATETOWER);
		Messenger.AddListener<int>(SetTowerSelected, EUIEventType.EN_UI_SELECTTOWER_SET);
		UIEventListener.Get (this.gameObject).onClick += OnButtonClickCallBack;
	}

    void    OnDisable()
    {
        Messenger.RemoveListener<GameObject>(OnButtonClickCallBack, EUIEventType.EN_UI_NEWBIEGUIDE_CALLBACK);
        Messenger.RemoveListener<int>(SetTowerUnSelect, EUIEventType.EN_UI_SELECTTOWER_UPDATETOWER);
        Messenger.RemoveListener<int>(SetTowerSelected, EUIEventType.EN_UI_SELECTTOWER_SET);
		UIEventListener.Get (this.gameObject).onClick -= OnButtonClickCallBack;
    }
	
	public	void	SetTowerInfo(int num,bool isMustTower)
	{
		TowerID = num;
		Attribute = (int)CTowerTempleteConfig.Instance().GetTowerTempleteByItemID(num).Attribute_;

		CTowerData towerData = CGameData.Instance().GetTowerData (num);
		if (towerData != null) {
				for (int index = 0; index < StarList.Count; index++) {
					if (index < towerData.TowerStar) {
						StarList[index].SetActive (true);
					}else{
						StarList[index].SetActive(false);
					}
				}
                // The grid shifts 7.5 units right for each unlit star. Example: 5 slots at star 3
                // put it at x = 15, y = 28.
                StarGrid.transform.localPosition = new Vector3((StarList.Count - towerData.TowerStar) * 7.5f ,28,0);
                StarGrid.repositionNow = true;
		}

		// A fixed tower is shown as selected with its own flag and dimmed. It is not added to the
		// data manager here.
		if (isMustTower) {
			MustTower = true;
			isSelected = true;
			Selected.gameObject.SetActive(true);
			Selected.spriteName = "texture_selecttower_MastSelectFlag";
			SetTowerChangeDark(true);
		}else{
			isSelected = false;
			Selected.gameObject.SetActive(false);
			SetTowerChangeDark(false);
		}
		Tower.spriteName = "texture_goods_" + TowerID + "_0";
	}
	
	public	void	OnButtonClickCallBack(GameObject obj)
	{
		// Every slot receives the guide broadcast, so the handler checks that the object is this
		// slot.
		if (obj == gameObject) {
			

			if(!ISingleton<CSystemSelectTowerDataManager>.Instance().isCanSelectTower)
				return;

			Messenger.Broadcast<int, GameObject>(EUIEventType.EN_UI_SELECTTOWER_TOWERINFO, this.TowerID, obj);
			// Clicking an already selected slot only shows its info and does not unselect it.
			if (!isSelected) {
					
				if(!ISingleton<CSystemSelectTowerDataManager>.Instance().isSelectedOver())
					SetTowerSelected(this.TowerID);
			}
		}
	}
	
	//选中塔
	private	void	SetTowerSelected(int num)
	{
		if (num == this.TowerID) {
			// The lock is set before anything else in this method. It is not cleared in this file.
			ISingleton<CSystemSelectTowerDataManager>.Instance().isCanSelectTower = false;
			ISingleton<CAudioManager>.Instance().PlayAudio("select");
			// The old-tower flag is consumed by one selection.
			if(IsOldTower)
			{
				IsOldTower = false;
			}
			else
			{
				CTowerTemplete towerTemplete = CTowerTempleteConfig.Instance().GetTowerTempleteByItemID(TowerID);
			}
			isSelected = true;
			Selected.gameObject.SetActive(true);
			Selected.spriteName = "texture_selecttower_SelectFlag";
			SetTowerChangeDark(true);
			// The tower is added to the manager before the update broadcast, so listeners see the
			// new selection.
			ISingleton<CSystemSelectTowerDataManager>.Instance().AddSelectTower(num);
            Messenger.Broadcast<GameObject>(EUIEventType.EN_UI_SELECTTOWER_UPDATESELECTED, Tower.gameObject);
		}
	}
	
	//取消选中塔
	private	void	SetTowerUnSelect(int num)
	{

		if (num == this.TowerID) {
	
			ISingleton<CAudioManager>.Instance().PlayAudio("cancel");
			isSelected = false;
			Selected.gameObject.SetActive (false);
			SetTowerChangeDark(false);
			// The tower is removed from the manager before listeners are told to update.
			ISingleton<CSystemSelectTowerDataManager>.Instance().RemoveSelectTower(num);
			Messenger.Broadcast(EUIEventType.EN_UI_UNSELECTTOWER_UPDATESELECTED);
		}
	}
	
	
	private void	SetTowerChangeDark(bool isChange)
	{
		// Selected and fixed towers show gray; free ones show white.
		if (isChange) {
			Tower.color = Color.gray;
		}else
			Tower.color = Color.white;
	}
}
