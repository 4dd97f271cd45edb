using UnityEngine;

#if UNITY_EDITOR
using LitJson;
#endif

public class DevelopGM : MonoBehaviour
{
    
    public GameObject Obj_=null;
    bool isOpenGM = false;
    public string AddExpString = string.Empty;
    int AddExp = 0;
    public string CurExpString = string.Empty;
    int CurExp = 0;

    public string HungryValueString = string.Empty;
    int HungryValue = 0;

    public string DiamondString = string.Empty;
    int DiamondValue = 0;

    public string AddDiamondValueString = string.Empty;
    int AddDiamondValue = 0;

    public string LifeValueString = string.Empty;
    int LifeValue = 0;

    public string AddLifeString = string.Empty;
    int AddLifeValue = 0;

    public string GoodsIdString = string.Empty;
    int GoodsId = 0;

    public string GoodsNumberString = string.Empty;
    int GoodsNumber = 0;

    float WidthValue;
    float HeightValue;

    void Awake()
    {
        WidthValue = Screen.width / 1024f;
        HeightValue = Screen.height / 614f;
    }

    public static string GetNums(string str)
    {
        int value = 0;
        if (int.TryParse(str ,out value))
        {
            return value.ToString();
        }
        return "0";
    }
}
