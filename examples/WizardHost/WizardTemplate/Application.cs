// $TELRETIAModuleFullDescription$, category $TELRETIAModuleCategoryDescription$ ($TELRETIAModuleCategoryName$)
namespace $safeprojectname$
{
    public class Application
    {
        public const string Description = "$TELRETIAModuleDescription$";
        /// <summary>
        /// Each placeholder here must be replaced by the literal true or false before the generated
        /// project will compile.
        /// </summary>
        public const bool Units = $TELRETIAUnits$;
        public const bool RobotSelection = $TELRETIARobotSelection$;
    }
}
