// Textured quads in pixel space, placed by transf: TexRend draws tex, text draws it alpha-blended,
// TexBlend fades tex to tex1 by blendFactor, Dither thresholds tex against the noise in tex1.
texture tex;
texture tex1;
float4x4 transf;
float blendFactor;
float ditherF;
float thre;
float nOfsX;
float nOfsY;

sampler texSampler = sampler_state { Texture = <tex>; MinFilter = Linear; MagFilter = Linear; AddressU = Clamp; AddressV = Clamp; };
sampler tex1Sampler = sampler_state { Texture = <tex1>; MinFilter = Point; MagFilter = Point; AddressU = Wrap; AddressV = Wrap; };

struct Vertex
{
    float4 pos : POSITION;
    float2 uv : TEXCOORD0;
};

Vertex QuadVS(Vertex v)
{
    v.pos = mul(v.pos, transf);
    return v;
}

float4 TexPS(float2 uv : TEXCOORD0) : COLOR
{
    return tex2D(texSampler, uv);
}

float4 BlendPS(float2 uv : TEXCOORD0) : COLOR
{
    return lerp(tex2D(texSampler, uv), tex2D(tex1Sampler, uv), blendFactor);
}

float4 DitherPS(float2 uv : TEXCOORD0) : COLOR
{
    float4 c = tex2D(texSampler, uv);
    float4 noise = tex2D(tex1Sampler, uv + float2(nOfsX, nOfsY));
    return lerp(c, step(thre, c + noise - 0.5), ditherF);
}

technique TexRend
{
    pass P0
    {
        VertexShader = compile vs_2_0 QuadVS();
        PixelShader = compile ps_2_0 TexPS();
    }
}

technique text
{
    pass P0
    {
        AlphaBlendEnable = true;
        SrcBlend = SrcAlpha;
        DestBlend = InvSrcAlpha;
        VertexShader = compile vs_2_0 QuadVS();
        PixelShader = compile ps_2_0 TexPS();
    }
}

technique TexBlend
{
    pass P0
    {
        VertexShader = compile vs_2_0 QuadVS();
        PixelShader = compile ps_2_0 BlendPS();
    }
}

technique Dither
{
    pass P0
    {
        VertexShader = compile vs_2_0 QuadVS();
        PixelShader = compile ps_2_0 DitherPS();
    }
}
