namespace MY;

internal enum ActivationStatus {
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    Activated = 0,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    Denied = 1,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    Failed = 2,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    Demo = 3,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    Trial = 4,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    Rent = 5,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    Lease = 6,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    NotifyLogServer = 7,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    NotifyLogLocal = 8,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    NotifyLogServerLoopArgLose = 9,
}
