using Calratec;
using UnityEngine;

/// <summary>
/// The panel shown when a hero rises a star: its stars before and after. A tap closes it.
/// </summary>
public class CSystemIllustratedAdvancedManager : MonoBehaviour
{
    public UISprite Head_;
    public UILabel OldStar_;
    public UILabel NewStar_;

    void OnEnable()
    {
        UIEventListener.Get(gameObject).onClick += OnButtonClickCallBack;
    }

    void OnDisable()
    {
        UIEventListener.Get(gameObject).onClick -= OnButtonClickCallBack;
    }

    /// <summary>
    /// Called before the star is added, so the new star is the current one plus one.
    /// </summary>
    public void SetAdvancedInfo(CTowerData tower)
    {
        Head_.spriteName = "texture_goods_" + tower.templeteID + "_0";
        OldStar_.text = tower.TowerStar.ToString();
        NewStar_.text = (tower.TowerStar + 1).ToString();
    }

    void OnButtonClickCallBack(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}
