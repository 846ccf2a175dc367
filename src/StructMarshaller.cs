using System;

public static class StructMarshaller<T>
{
    public static T[] FromBytes(byte[] data, int count = 0)
    {
        int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));


        // A count of zero means as many whole structures as the data holds; trailing bytes are
        // ignored.
        if (count == 0)
        {
            count = data.Length / size;
        }
        IntPtr buf = System.Runtime.InteropServices.Marshal.AllocHGlobal(size * count);//分配一个可存储字节流解码后大小是（数据块 * 需要的数量）的非托管内存地址
        // Throws if data is shorter than size times count; the unmanaged block is freed either way.
        try
        {
            System.Runtime.InteropServices.Marshal.Copy(data, 0, buf, size * count);
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = (T)System.Runtime.InteropServices.Marshal.PtrToStructure(buf + i * size, typeof(T));//字节流转换为结构体
            }

            return result;
        }
        finally
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buf);//释放非托管内存
        }
    }
}
