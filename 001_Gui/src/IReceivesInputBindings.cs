// A HUD indicator part that shows key bindings gets the binder whenever the bindings change.
public interface IReceivesInputBindings
{
    void OnInputBinderInjection(InputBinder inputBinder);
}
