/// <summary>
/// Implementers carry a category string, which GetInteractType returns by default.
/// </summary>
public interface IInteractable
{
    string category { get; set; }

    void DoNothing();
    public string GetInteractType()
    {
        return category;
    }
}
