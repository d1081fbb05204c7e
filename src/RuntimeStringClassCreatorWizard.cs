using UnityEngine;

public class RuntimeStringClassCreatorWizard : MonoBehaviour {

    public string @namespace;
    public string className;
    public string valueToReturn;
    public string fakeReturnValue;
    public int minChunk;
    public int maxChunk;
    public int howManyFakeTriggerers;
    public string classComments;

    [TextArea(1, 20)]
    [Tooltip("Copy and paste this in a C# class.")]
    public string output;

    [ContextMenu("Create")]
    public void Create()
    {
        var creator = new RuntimeStringClassCreator();
        creator.minChunkSize = minChunk;
        creator.maxChunkSize = maxChunk;
        output = creator.Create(@namespace, className, valueToReturn, fakeReturnValue, howManyFakeTriggerers, classComments);
    }
}
