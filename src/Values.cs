/// <summary>
/// Shared tuning defaults read when the squirter, water and zombies initialize.
/// </summary>
public static class Values {
    public static int power = 100;
    public static int capacity = 100;
    public static int recharge = 15;
    public static int zombieCount = 10;
    public static float zombieMass = 1;
}
