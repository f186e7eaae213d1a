/*
 * Declares an empty internal class with no members.
 */
using Newtonsoft.Json;

namespace IntegracaoMoovinV2.Models
{
    internal class Characteristic
    {
    }
}
