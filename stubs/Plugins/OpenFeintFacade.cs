// Stand-in for the OpenFeint plug-in: only the type is used.
public class OpenFeintFacade
{
}
