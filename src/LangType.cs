/// <summary>
/// Two values, Menu and Tutorial, with underlying integers zero and one.
/// </summary>
public enum LangType
{
    Menu, 
    Tutorial
}
