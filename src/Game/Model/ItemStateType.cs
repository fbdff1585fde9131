namespace Client.Game.Model
{
    /// <summary>
    /// 所持マテリアルの種類
    /// </summary>
    public enum ItemStateType
    {
        CreatedTrap,
        Trap,
        CreatedUma,
        Uma,
        SetTrapNum,
        SetTrapType,
        SaleUmaNum,
        SaleUmaType,
        CreatedMoney,
        Money,
    }
}
