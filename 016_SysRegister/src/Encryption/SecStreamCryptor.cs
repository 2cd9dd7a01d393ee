// The key-file cryptor under the name the registration program uses. The one implementation is
// aDesign2.Classes.SecurityClasses.SecStreamCryptor (002_aDesign2).
namespace Encryption
{
    public class SecStreamCryptor : aDesign2.Classes.SecurityClasses.SecStreamCryptor
    {
    }
}
