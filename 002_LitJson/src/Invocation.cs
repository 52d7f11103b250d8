/*
 * Holds a target object, a method name and an argument array as one record for a later call.
 */
using UnityEngine;

public class Invocation
{
    public object target;
    public string methodName;
    public object[] parameters;

    public Invocation(object target, string methodName, params object[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters;
    }
}
