/// <summary>
/// Six enums list surnames, one enum per group. Members take implicit values counting up from zero
/// in declaration order, so inserting or reordering a member changes the numbers of those after it.
/// </summary>
public enum SecondNameKor : int
{
    Seok,
    Min,
    Bin,
    Mi,
    Nam,
    Gi,
    Geun,
    Kyung
}

public enum SecondNameNoR
{
    Kristiansen,
    Karlsen,
    Larsen,
    Olsen,
    Pedersen,
    Johansen,
    Hansen,
    Nilsen
}

public enum SecondNamePol
{
    Janiszewski,
    Borowski,
    Kazmierczak,
    Szulc,
    Dziedzic,
    Swiatek,
    Grabowski,
    Sowa
}

public enum SecondNameRus
{
    /// <summary>
    /// Ten members, so values run 0 to 9.
    /// </summary>
    Vasilyev,
    Georgiyev,
    Dudinsky,
    Vorobyov,
    Zaytsev,
    Kovalsky,
    Stroyev,
    Lapshin,
    Nuriyev,
    Tikhonov
}

public enum SecondNameSwe
{
    /// <summary>
    /// Nine members, so values run 0 to 8.
    /// </summary>
    Lundstrom,
    Forsberg,
    Jakobsson,
    Hansson,
    Lundberg,
    Ivarsson,
    Olofsson,
    Eliasson,
    Lind
}

public enum SecondNameUK
{
    Fisher,
    Greene,
    Sharp,
    Mcdaniel,
    Spencer,
    Lane,
    Dixon,
    Nelson,
    Baker,
    Hopkins
}
