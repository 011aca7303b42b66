/// <summary>
/// A plain snapshot of the player's stats. GetPlayer builds a new instance copied from the static
/// PlayerCharacter values and ignores the instance it is called on. Speed, Intellect and Lucky each
/// have a read-only property plus a Set-prefixed property that reads and writes the same field.
/// Every other stat has one read-write property. Health, level, experience and money are not
/// copied.
/// </summary>
public class Player
{
    private float attack;
    private float defense;
    private float speed;
    private int mana;
    private int manaMax;
    private float inttelect;
    private float lucky;
    private float ratio;

    public Player GetPlayer()
    {
        // The values are read at call time, so later changes to PlayerCharacter do not reach the
        // returned snapshot.
        return new Player
        {
            attack = PlayerCharacter.Attack,
            defense = PlayerCharacter.Defense,
            speed = PlayerCharacter.Speed,
            mana = PlayerCharacter.Mana,
            manaMax = PlayerCharacter.ManaMax,
            inttelect = PlayerCharacter.Intellect,
            lucky = PlayerCharacter.Lucky,
            ratio = PlayerCharacter.Ratio,
        };
    }

    public float Attack
    {
        get => this.attack;
        set => this.attack = value;
    }
    public float Defense
    {
        get => this.defense;
        set => this.defense = value;
    }
    public float Speed
    {
        get => this.speed;
    }
    public float SetSpeed
    {
        get => this.speed;
        set => this.speed = value;
    }
    public int Mana
    {
        get => this.mana;
        set => this.mana = value;
    }
    public int ManaMax
    {
        get => this.manaMax;
        set => this.manaMax = value;
    }
    public float Intellect
    {
        get => this.inttelect;
    }
    public float SetIntellect
    {
        get => this.inttelect;
        set => this.inttelect = value;
    }
    public float Lucky
    {
        get => this.lucky;
    }
    public float SetLucky
    {
        get => this.lucky;
        set => this.lucky = value;
    }
    public float Ratio
    {
        get => this.ratio;
        set => this.ratio = value;
    }
}
