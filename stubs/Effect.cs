// Stand-in for Managed DirectX: Effect knows the techniques that its .fx file declares and keeps
// the values set on it; Mesh reads a text .x file. Neither draws anything.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.DirectX.Direct3D
{
    public class Effect
    {
        readonly string[] techniques;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        string technique;

        Effect(string source)
        {
            techniques = Regex.Matches(source, @"\btechnique\s+(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        public static Effect FromFile(Device device, string sourceDataFile, object preprocessorDefines, object includeFile, ShaderFlags flags, object pool, out string compilationErrors)
        {
            // The .fx source is never compiled, so the errors are always empty and only a missing
            // or unreadable file fails; Direct3D compiles the effect and reports its errors.
            compilationErrors = "";
            return DirectXException.Load(sourceDataFile, () => new Effect(File.ReadAllText(sourceDataFile)));
        }

        public string Technique
        {
            get { return technique; }
            set
            {
                if (!techniques.Contains(value))
                    throw new DirectXException("D3DERR_INVALIDCALL", "The effect declares no technique " + value + ".");
                technique = value;
            }
        }

        public void SetValue(string parameter, object value)
        {
            values[parameter] = value;
        }

        public object GetValue(string parameter)
        {
            object value;
            values.TryGetValue(parameter, out value);
            return value;
        }

        /// <summary>
        /// This always gives one pass, where Direct3D gives the pass count of the current
        /// technique.
        /// </summary>
        public int Begin(FX flags) { return 1; }
        public void BeginPass(int pass) { }
        public void EndPass() { }
        public void End() { }
    }

    public class Mesh
    {
        public static Mesh FromFile(string filename, MeshFlags options, Device device)
        {
            return DirectXException.Load(filename, () =>
            {
                if (!Regex.IsMatch(File.ReadAllText(filename), "^xof .{4}txt "))
                    throw new InvalidDataException("not a text .x file");
                return new Mesh();
            });
        }

        public void ComputeNormals() { }
        public void DrawSubset(int attributeId) { }
    }
}
