/// <summary>
/// Wraps one bool that callers read, set or flip; as a class, it is shared by reference.
/// </summary>
public class toggle
{
    private bool value;
    public toggle(bool value)
    {
        this.value = value;
    }

    public void set(bool value)
    {
        this.value = value;
    }

    public bool get()
    {
        return this.value;
    }

    public void toggleValue()
    {
        this.value = !this.value;
    }
}
