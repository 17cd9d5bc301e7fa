/// <summary>
/// The input kind of a profile entry; ProfileEntries in the title data gives it as infoentrytype 0..6 in this order.
/// </summary>
public enum ProfileEntryType
{
    DEFAULT,
    EMAIL,
    NUMERICAL,
    LINKGAMEHUB,
    URLLINK,
    REFER,
    CONTACT
}
