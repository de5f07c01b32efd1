// Stand-in for the NaughtyAttributes inspector library: the scripts import its namespace and
// use none of its attributes; one attribute keeps the namespace present.
namespace NaughtyAttributes
{
    public class ReadOnlyAttribute : System.Attribute { }
}
