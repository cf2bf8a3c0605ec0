/*
 * Shares fixed-layout structs between processes through files mapped into memory. Each sealed
 * class derives from MapData over its own nested Data struct, so it gets its own static data field
 * and its own backing file. Callers use openOrCreate to size the file, then read to copy the file
 * into data and write to copy data back. Each read or write reopens the file and mapping and
 * copies the whole struct as bytes through marshaling.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace MemoryMap
{
    // One shared memory map, its values in data. The map is a file in the system temp folder, named after
    // the class, so that the simulator interface and every instrument process share it.
    public abstract class MapData<T> where T : struct
    {
        /// <summary>
        /// Statics of a generic class exist once per closed type, so each derived class has its own
        /// data.
        /// </summary>
        public static T data;

        private static int Size
        {
            // This is the marshaled size, not the managed one: CustomData.Data is 14 doubles, so
            // 112 bytes.
            get { return Marshal.SizeOf(typeof(T)); }
        }

        public static void openOrCreate()
        {
            using (FileStream file = Open())
            {
                // A shorter file is grown to the struct size so a full view fits, and a longer one
                // is left as it is.
                if (file.Length < Size)
                {
                    file.SetLength(Size);
                }
            }
        }

        public static void initialize()
        {
            // Only the in-process copy is reset, to zero numbers and null strings, and the map is
            // untouched.
            data = new T();
        }

        // Copies the map into data.
        public static void read()
        {
            byte[] bytes = new byte[Size];
            Map(view => view.ReadArray(0, bytes, 0, Size));
            // The array is pinned so its address stays fixed while PtrToStructure reads from it.
            GCHandle pinned = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            data = (T)Marshal.PtrToStructure(pinned.AddrOfPinnedObject(), typeof(T));
            pinned.Free();
        }

        // Copies data into the map.
        public static void write()
        {
            byte[] bytes = new byte[Size];
            GCHandle pinned = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            // The byte array is new, so there is no earlier structure to free, hence false.
            Marshal.StructureToPtr(data, pinned.AddrOfPinnedObject(), false);
            pinned.Free();
            // The bytes already hold the marshaled copy, so the handle can be freed before the map
            // is written.
            Map(view => view.WriteArray(0, bytes, 0, Size));
        }

        private static void Map(Action<MemoryMappedViewAccessor> use)
        {
            // The map has no name, so processes share it through the file itself, and disposing
            // the map also closes the file.
            using (FileStream file = Open())
            using (MemoryMappedFile map = MemoryMappedFile.CreateFromFile(file, null, Size, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false))
            using (MemoryMappedViewAccessor view = map.CreateViewAccessor(0, Size))
            {
                use(view);
            }
        }

        private static FileStream Open()
        {
            // T must be nested in a class: AcfSystemsData.Data yields "MemoryMap.AcfSystemsData",
            // while a non-nested T has a null DeclaringType and throws here.
            string path = Path.Combine(Path.GetTempPath(), "MemoryMap." + typeof(T).DeclaringType.Name);
            // These share flags let other processes open the same file for reading and writing at
            // the same time.
            return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
        }
    }

    public sealed class EnviroData : MapData<EnviroData.Data>
    {
        public struct Data
        {
            public int IsDark;
        }
    }

    public sealed class AcfSystemsData : MapData<AcfSystemsData.Data>
    {
        public struct Data
        {
            public int Battery1PowerOn;
            public int Battery2PowerOn;
            /// <summary>
            /// The default sequential layout aligns this double to 8 bytes, so the struct marshals
            /// as 24 bytes: two ints, the double, one int, then padding.
            /// </summary>
            public double Battery1Volts;
            public int AvionicsPowerOn;
        }
    }

    public sealed class CustomData : MapData<CustomData.Data>
    {
        public struct Data
        {
            public double Custom1;
            public double Custom2;
            public double Custom3;
            public double Custom4;
            public double Custom5;
            public double Custom6;
            public double Custom7;
            public double Custom8;
            public double Custom9;
            public double Custom10;
            public double Custom11;
            public double Custom12;
            public double Custom13;
            public double Custom14;
        }
    }

    public sealed class ButtonData : MapData<ButtonData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            /// <summary>
            /// The string occupies a fixed 64-byte buffer, so at most 63 characters survive with
            /// the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string ButtonPressed;
        }

        // Reads the press into data and leaves it in the map.
        public static void getButtonPress()
        {
            read();
        }

        // Clears the press in the map, so that no instrument sees it again.
        public static void removeButtonPress()
        {
            // The struct holds only this field, so writing it back overwrites nothing else in the
            // map.
            data.ButtonPressed = "";
            write();
        }
    }

    public sealed class FuelData : MapData<FuelData.Data>
    {
        public struct Data
        {
            public double FuelFlow1;
            public double TotalFuelAvail;
            public double TotalFuelUsed;
        }
    }

    public sealed class EngineData : MapData<EngineData.Data>
    {
        public struct Data
        {
            public double ManifoldPress1;
            public double RPMEngine1;
            public double OilPress1;
        }
    }

    public sealed class FlightData : MapData<FlightData.Data>
    {
        public struct Data
        {
            public double TurnRatePilot;
            public double Slip;
        }
    }

    public sealed class AutoPilotData : MapData<AutoPilotData.Data>
    {
        public struct Data
        {
            public int AutoPilotOn;
            public int PitchMisTrim;
            public int TrimUpRequired;
            public int TrimDnRequired;
            public int AltitudeHold;
            public int HeadingHold;
            public int WingLeveler;
            public int NavHold;
            public int ApproachHold;
        }
    }

    public sealed class AnnunciatorData : MapData<AnnunciatorData.Data>
    {
        public struct Data
        {
            public int CWL1;
            public int CWL2;
            public int CWL3;
            public int CWL4;
            public int CWL5;
            public int CWL6;
            public int CWL7;
            public int CWL8;
            public int CWL9;
        }
    }

    public sealed class MiscData : MapData<MiscData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string Simulator;
        }
    }
}
