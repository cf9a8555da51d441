/// <summary>
/// Six case locations plus None, which is last (value 6), so None is not the default.
/// </summary>
public enum CaseName
{
    police_station,
    marias_house,
    dantes_shop,
    elises_house,
    hospital,
    school,
    None
}
