namespace Dorvodor.Xvds
{
    /// <summary>
    /// Unit type change event handler.
    /// </summary>
    public delegate void UnitTypeChangedEventHandler(object sender, UnitTypeChangedEventArgs e);
}
