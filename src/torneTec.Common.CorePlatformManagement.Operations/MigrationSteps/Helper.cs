/*
 * Places a child element whose inner text equals a given value directly after or before the
 * sibling whose text matches a reference value. If no child carries that value yet, the element is
 * created. Both public methods pass the parent's own InsertAfter or InsertBefore as the delegate
 * into one shared routine. That routine scans the children once, detaches or creates the element,
 * then inserts it beside the reference or appends it at the end.
 */
using torneTec.CommonOperationsImplementations.ApplicationData;
using System.Xml;
using System;

namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    internal static class Helper
    {
        internal static void MoveFunctionalityAfter(XmlDocument doc, XmlElement channelSetFunctionalityElement, string toBeCreatedOrMoved, string predecessor)
        {
            MoveFunctionality(doc, channelSetFunctionalityElement, toBeCreatedOrMoved, predecessor, channelSetFunctionalityElement.InsertAfter);
        }

        internal static void MoveFunctionalityBefore(XmlDocument doc, XmlElement channelSetFunctionalityElement, string toBeCreatedOrMoved, string successor)
        {
            MoveFunctionality(doc, channelSetFunctionalityElement, toBeCreatedOrMoved, successor, channelSetFunctionalityElement.InsertBefore);
        }

        private static void MoveFunctionality(XmlDocument doc, XmlNode channelSetFunctionalityElement, string toBeCreatedOrMoved, string reference, Func<XmlNode, XmlNode, XmlNode> moveFunc)
        {
            XmlNode referenceNode = null;
            XmlNode FunctionalityNode = null;
            foreach (XmlNode item in channelSetFunctionalityElement.ChildNodes)
            {
                // The reference is tested first, so if both strings are equal the match counts
                // only as the reference and a fresh element is created. With duplicate texts, the
                // last matching child wins.
                if (item.InnerText == reference)
                {
                    referenceNode = item;
                }
                else if (item.InnerText == toBeCreatedOrMoved)
                {
                    FunctionalityNode = item;
                }
            }

            if (FunctionalityNode != null)
            {
                channelSetFunctionalityElement.RemoveChild(FunctionalityNode);
            }
            else
            {
                FunctionalityNode = doc.CreateElement(XmlNames.ExchangePropertyItem);
                FunctionalityNode.InnerText = toBeCreatedOrMoved;
            }

            if (referenceNode != null)
            {
                moveFunc(FunctionalityNode, referenceNode);
            }
            else
            {
                channelSetFunctionalityElement.AppendChild(FunctionalityNode);
            }
        }
    }
}
