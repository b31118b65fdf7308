using UnityEngine;

// Calls into the page that hosts the client.
public static class ExternalApi
{
    public static void EvalJs(string script)
    {
        Application.ExternalEval(script);
    }

    public static void CallJs(string functionName, object[] args)
    {
        Application.ExternalCall(functionName, args);
    }
}
