/*
 * Declares another empty command class, without members, in the generated namespace.
 */
namespace $safeprojectname$
{
    public class RobotCommand
    {
    }
}
