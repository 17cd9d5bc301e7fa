/// <summary>
/// Which profile entry a row or the entry panel is handling.
/// </summary>
public enum InfoEntryType
{
    Email,
    Gender,
    Age,
    LinkGameHub,
    Refer,
    Contact
}
