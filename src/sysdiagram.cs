namespace ContinentsEditor
{
    /// <summary>
    /// Declared by WorldDbEntities.sysdiagrams; nothing reads it, so it is not in the model.
    /// </summary>
    public partial class sysdiagram
    {
    }
}
