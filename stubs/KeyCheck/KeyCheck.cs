// Stand-in for keycheck.net.dll, the licence-key library that 006's and 001's KeyManager wrap.
// No licence key service exists here: OpenKeySrv always refuses and every other call fails,
// so no licence is ever granted and no key is made.
public class KeyCheck
{
    private const string NoService = "No licence key service is available.";

    public KeyCheck(long keyId, int programId, int moduleId, int reserved, string licenseKey, string path)
    {
    }

    public int SrvIdx { get; set; }
    public string ErrStr { get; private set; } = "";
    public string RegistrationID => "";
    public string ServerAddress { set { } }
    public int ServerPort { set { } }
    public int LicenseMode => 0;
    public int Modules => 0;
    public int KeyType => 0;
    public int MaxExec => 0;
    public int ExecCount => 0;
    public int MaxDay => 0;
    public int DayCount => 0;
    public int MaxUser => 0;
    public int ExpMonth => 0;
    public int ExpDay => 0;
    public int ExpYear => 0;

    public bool OpenKeySrv(int srvIdx) => Refuse();
    public void CloseKeySrv(int srvIdx) { }
    public bool InitLicKey() => Refuse();
    public bool IsRegistered() => Refuse();
    public bool PutLicKey(string licenseKey) => Refuse();
    public bool UpdateLimitKey() => Refuse();
    public bool UpdateLimitKey(int count) => Refuse();
    public void DestroyLicense() { }
    public int CheckProcess(string tag, int max) => 1;
    public bool NetKeyConnect() => Refuse();
    public bool NetKeyLogin(string application, string product, int count) => Refuse();
    public void NetKeyLogout() { }
    public void NetKeyDisconnect() { }

    private bool Refuse()
    {
        ErrStr = NoService;
        return false;
    }
}
