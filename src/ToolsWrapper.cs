/// <summary>
/// Provides a gateway for the tools execution
/// </summary>
public class ToolsWrapper : DiagnosticWrapper
{
    /// <summary>
    /// The description
    /// </summary>
    protected string description_;

    /// <summary>
    /// Gets the Description. This API implements virtual properties
    /// </summary>
    public virtual string Description
    { 
        // Read-only; the description can only be set through the constructor or a subclass.
        get
        {
            return description_;
        }
    }

    /// <summary>
    /// Executes the given ForceRAID
    /// </summary>
    /// 
    /// <param name="ForceRAID">
    /// true to force RAID.
    /// </param>
    public virtual void Execute(bool ForceRAID)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// 
    /// <param name="name">
    /// The name.
    /// </param>
    /// <param name="description">
    /// The description.
    /// </param>
    public ToolsWrapper(string name, string description) : base(name)
    {
        description_ = description;
    }

}
