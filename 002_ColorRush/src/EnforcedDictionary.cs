public class EnforcedDictionary
{
}
