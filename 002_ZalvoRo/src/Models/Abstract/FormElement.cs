/*
 * Declares an abstract base type with no members, state or behaviour.
 */
using DocumentFormat.OpenXml;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models.Abstract;

public abstract class FormElement
{

}
