using System;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain.BO;

namespace Examples
{
    /// <summary>
    /// protocol &lt;value&gt;: converts a client protocol (by name or number) to both contract enums and back.
    /// </summary>
    public static class ProtocolExample
    {
        public static int Run(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: protocol <name|number>");
                return 2;
            }
            var protocol = (ClientProtocol)Enum.Parse(typeof(ClientProtocol), args[1]);
            var dto = protocol.ToDto();
            var apiDto = protocol.ToApiDto();
            Console.WriteLine($"domain: {protocol} ({(int)protocol})");
            Console.WriteLine($"ToDto: {dto}, ToBo: {dto.ToBo()}");
            Console.WriteLine($"ToApiDto: {apiDto}, ToBo: {apiDto.ToBo()}");
            return 0;
        }
    }
}
