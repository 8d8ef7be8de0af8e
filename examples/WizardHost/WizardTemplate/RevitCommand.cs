/*
 * Declares an empty, memberless command class in the generated project's namespace.
 */
namespace $safeprojectname$
{
    public class RevitCommand
    {
    }
}
