/*
 * Base for data fields that printable elements refer to. Identity is the runtime type plus
 * ElementCode and ElementNumber, which Label relies on in Distinct and Contains. Subclasses supply
 * AssembleString and ElementBytes.
 */
namespace Labelparser.DefinitionElement
{
    public abstract class BaseDefinitionElement : IElement
    {
        public abstract byte[] AssembleString();

       public int ElementNumber { get; set; }

       protected bool Equals(BaseDefinitionElement other)
       {
           return ElementCode == other.ElementCode && ElementNumber == other.ElementNumber;
       }

       public override int GetHashCode()
       {
           unchecked
           {
               // The hash omits the type, but equal elements share code and number, so they still
               // hash alike. unchecked lets the multiplication wrap.
               int hashCode = ElementNumber.GetHashCode();
               hashCode = (hashCode * 397) ^ ElementCode.GetHashCode();
               return hashCode;
           }
       }

       public override bool Equals(object obj)
       {
           if (ReferenceEquals(null, obj)) return false;
           if (ReferenceEquals(this, obj)) return true;
           if (obj.GetType() != GetType()) return false;
           return Equals((BaseDefinitionElement) obj);
       }

        public ElementCodeTypes ElementCode
        {
            get;
            set;
        }

       public int ElementDataLength
       {
           get { return ElementBytes.Length; }
       }


       public byte[] ElementBytes
       {
           get; 
           set;
       }
   }
}
