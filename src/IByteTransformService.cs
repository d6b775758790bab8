/// <summary>
/// WCF service contract with a single operation that takes a byte array and returns a byte array.
/// </summary>
[global::System.ServiceModel.ServiceContract]
[global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
public interface IByteTransformService {
    [global::System.ServiceModel.OperationContract]
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    byte[] Transform(byte[] data);
}
