// Stand-in for lxlogo.exe, the product's logo splash (not in this repository): says that it started.
using System;

namespace lxlogo
{
    static class Program
    {
        static void Main()
        {
            Console.WriteLine("lxlogo started");
        }
    }
}
