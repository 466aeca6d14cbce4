/*
 * Pairs an emulator profile Name with its Guid, which is kept as a string.
 */
using System;

namespace GarsaTec.Models.Messages
{
    public class LocalEmulatorProfile
    {
        public required string Name {get; set;}
        public required string Guid {get; set;}
    }
}
