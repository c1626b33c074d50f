/// <summary>
/// Marks a component that handles events published through the EventRouter.
/// </summary>
public interface IHandler
{
}

public interface IHandler<T> : IHandler
{
	void Handle(T evt);
}
