using System.Collections.Generic;
using Calratec;

/// <summary>
/// One flash sale of CFlashSaleConfig: it starts StartDay_ days after the game start day at
/// SellHour_ o'clock and lasts Duration_ minutes.
/// </summary>
public class CFlashSaleData
{
    public int StartDay_;
    public int SellHour_;
    public int Duration_;
    public List<PropData> PropList_;
}
