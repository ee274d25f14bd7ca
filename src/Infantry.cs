/// <summary>
/// Infantry subtype of CombatEntity that declares its own name and armor fields.
/// </summary>
public class Infantry : CombatEntity
{
    public string name;
    public Armor armor;

    public Infantry() {}
}
