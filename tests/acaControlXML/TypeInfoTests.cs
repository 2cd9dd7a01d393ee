/*
 * Checks that the enumeration facets of the command type's action member accept SetVariable and
 * reject an unlisted word.
 */
using System.Linq;
using ac.aControl.XML;
using Xunit;

namespace Tests.acaControlXML
{
    public class TypeInfoTests
    {
        [Fact]
        public void CmdActionEnumerationAcceptsSetVariableAndRefusesAnotherWord()
        {
            var action = aControl_XML_TypeInfo.members.Single(m => m.ContainingType == aControl_XML_TypeInfo.tiCMDType && m.LocalName == "action");
            var facets = aControl_XML_TypeInfo.types[action.DataType].Facets.Where(f => f.FacetName == "enumeration").ToArray();

            // A value passes if any single enumeration facet accepts it, because each facet holds
            // one allowed value.
            Assert.Contains(facets, f => f.FacetCheck.Check("SetVariable", f));
            Assert.DoesNotContain(facets, f => f.FacetCheck.Check("PrintLabel", f));
        }
    }
}
