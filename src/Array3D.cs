using UnityEngine;
public class Array3D<T>
{
    T[] contents;
    int x, y, z;

    public Array3D(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        contents = new T[x * y * z];
    }

    public T get(int x, int y, int z)
    {
        // The index is flattened with x varying fastest: in a 2x3x4 array, (1,2,3) maps to
        // 1+4+18=23.
        return contents[x + y * this.x + z * this.x * this.y];
    }

    public void set(T element, int x, int y, int z)
    {
        contents[x + y * this.x + z * this.x * this.y] = element;
    }
}
