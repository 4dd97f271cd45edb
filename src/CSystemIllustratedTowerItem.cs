using Calratec;
using UnityEngine;

/// <summary>
/// A hero's cell in the handbook: its head, its state, and its shards over what the next step
/// needs. A click, or the newbie guide's tap on it, shows the hero.
/// </summary>
public class CSystemIllustratedTowerItem : MonoBehaviour
{
    public UISprite Head_;
    public UISprite State_;
    public UILabel Debris_;

    private CTowerData TowerData_;
    private IllustratedTowerState TowerState_;

    void OnEnable()
    {
        Messenger.AddListener<GameObject>(OnButtonClickCallBack, EUIEventType.EN_UI_NEWBIEGUIDE_CALLBACK);
        UIEventListener.Get(gameObject).onClick += OnButtonClickCallBack;
    }

    void OnDisable()
    {
        Messenger.RemoveListener<GameObject>(OnButtonClickCallBack, EUIEventType.EN_UI_NEWBIEGUIDE_CALLBACK);
        UIEventListener.Get(gameObject).onClick -= OnButtonClickCallBack;
    }

    public void SetTowerInfo(CTowerData tower, IllustratedTowerState state)
    {
        TowerData_ = tower;
        TowerState_ = state;
        Head_.spriteName = "texture_goods_" + tower.templeteID + "_0";
        Head_.color = tower.IsHave_ ? Color.white : Color.gray;
        State_.spriteName = "texture_illustrated_state_" + (int)state;
        int need = tower.IsHave_ ? CGlobleConfig.GetHeroDebrisMax(tower.TowerStar) : tower.NeedChipNum_;
        Debris_.text = tower.ChipNumber_ + "/" + need;
    }

    void OnButtonClickCallBack(GameObject obj)
    {
        if (obj == gameObject)
        {
            Messenger.Broadcast<CTowerData, IllustratedTowerState, GameObject>(EUIEventType.EN_UI_ILLUSTRATED_TOWERINFO, TowerData_, TowerState_, gameObject);
        }
    }
}
