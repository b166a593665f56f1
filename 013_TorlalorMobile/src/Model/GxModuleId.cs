namespace Torlalor.Mobile.Model
{
    /// <summary>
    /// Module ids of the GUI-extension plugins, compared with the plugin module id the engine
    /// names in a LoadPlugin message (the Torlalor engine module is 1350, as ModuleIds.Torlalor).
    /// </summary>
    internal enum GxModuleId
    {
        Torlalor = 1350
    }
}
