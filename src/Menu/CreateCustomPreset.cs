namespace JKTG.Menu
{
    /// <summary>
    /// Should create a new settings preset
    /// </summary>
    class CreateCustomPreset
    {
    }
}
